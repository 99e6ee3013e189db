/*
 * Empty marker type whose assembly AddTELTELIN scans for registrations.
 */
namespace VelraTro.Hardware.TELTELIN
{
    class ThisAssembly
    {
    }
}
