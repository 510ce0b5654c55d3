using System;

namespace P.InOut.NetMvc.Common
{
    /// <summary>
    /// Sunday is 1 here but 0 in System.DayOfWeek, so a System.DayOfWeek value needs 1 added.
    /// </summary>
    public enum DayOfWeek
    {
        SUNDAY = 1,
        MONDAY = 2,
        TUESDAY = 3,
        WEDNESDAY = 4,
        THURSDAY = 5,
        FRIDAY = 6,
        SATURDAY = 7
    };

    public enum MonthOfYear
    {
        JAN = 1,
        FEB = 2,
        MAR = 3,
        APR = 4,
        MAY = 5,
        JUN = 6,
        JUL = 7,
        AUG = 8,
        SEP = 9,
        OCT = 10,
        NOV = 11,
        DEC = 12
    }
}
