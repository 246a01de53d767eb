using System.ComponentModel.DataAnnotations;

namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels;

/// <summary>What the forgotten-password request posts to the web API.</summary>
public class PasswortVergessenViewModel
{
    [Required(ErrorMessage = "Bitte gib Deine E-Mail-Adresse ein.")]
    [EmailAddress(ErrorMessage = "Bitte gib eine gültige E-Mail-Adresse ein.")]
    public string Email { get; set; } = "";
}
