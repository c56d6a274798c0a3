namespace Quadaria.Algorithms
{
    /// <summary>
    /// Scaling of vibration shapes; NaturalVibes passes it as int to the kernel's NaturalVibe.setResultScaling (0: largest displacement of each mode is 1).
    /// </summary>
    public enum EigenShapesScalingType
    {
        LARGEST_DISPLACEMENT_OF_EACH_MODE = 0
    }
}
