/*
 * Fish-eye actions; None, the first member, is the zero default.
 */
namespace BackItUp.Modules.Restore.Models
{
    public enum FishEyeAction
    {
        None,
        ReviewFileBackup,
    }
}
