public class Theme
{
    public string Name { get; set; }

    /// <summary>
    /// Null parts concatenate as empty, e.g. Name "Default", Swatch "Ocean" gives "Default
    /// (Ocean)".
    /// </summary>
    public string FullName { get { return Name + " (" + Swatch + ")"; } }

    public string Swatch { get; set; }

    public string SwatchCss { get; set; }

    //helpers needed so the whole UI template can switch
    public string BodyClass { get; set; }

    public string TextClass { get; set; }
}
