/*
 * Device kinds; a driver's base class fixes which one it serves.
 */
namespace VelraTro.Security.Model
{
    public enum DeviceType
    {
        CameraAI,
        HardHat_Actual
    }
}
