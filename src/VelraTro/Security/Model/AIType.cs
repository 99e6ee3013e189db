/*
 * Alarm types combine as flags: NoHats | Fire is 1 + 8 = 9, and Normal, 0, means none.
 */
using System;

namespace VelraTro.Security.Model
{
    [Flags]
    public enum AIType
    {
        Normal = 0,
        NoHats = 1,
        NoVests = 2,
        Inside = 4,
        Fire = 8,
        Smoke = 16
    }
}
