/*
 * Empty base type for the data packages that tiles hand out and accept.
 */
namespace BRIRENIX
{
    public class C3061_PackageData
    {
    }
}
