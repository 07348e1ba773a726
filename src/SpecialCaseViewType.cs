/*
 * View types; Normal, the first member, is the zero default.
 */
namespace BackItUp.Modules.Restore
{
    public enum SpecialCaseViewType
    {
        Normal,
        BlockOnline,
    }
}
