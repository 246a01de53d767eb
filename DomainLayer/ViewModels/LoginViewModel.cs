/*
 * Carries the sign-in form's fields. Both strings start empty, and Required rejects empty or
 * whitespace text, so an untouched form fails validation.
 */
using System.ComponentModel.DataAnnotations;

namespace lorvirex.AcademyOne.DomainLayer.Core.ViewModels;

/// <summary>What the sign-in posts to the web API.</summary>
public class LoginViewModel
{
    [Required(ErrorMessage = "Bitte gib Deinen Benutzernamen ein.")]
    public string Username { get; set; } = "";

    [Required(ErrorMessage = "Bitte gib Dein Passwort ein.")]
    public string Password { get; set; } = "";

    public bool Expires { get; set; }
}
