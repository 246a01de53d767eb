namespace CMS.Data.SytemKeyClasses;

/// <summary>The content management's keys of the schools whose news and specials the campus shows.</summary>
public static class SchuleCMSKey
{
    public const int IST = 1;
    public const int ISTAlm = 2;
    public const int DORBEDEX = 3;
}
