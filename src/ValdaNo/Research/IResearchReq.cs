/*
 * Declares an interface with no members, so it only marks the types that implement it.
 */
namespace ValdaNo.Research
{
    public interface IResearchReq
    {
    }
}
