namespace ValdaNo.Research
{
    public interface IResearchReq
    {
        bool open { get; }
    }
}
