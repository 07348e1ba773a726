/*
 * Holds the restore details region name as one shared constant string.
 */
namespace BackItUp.Modules.Restore
{
    public class RestoreRegionNames
    {
        public const string RestoreDetailsRegion = "RestoreDetailsRegion";
    }
}
