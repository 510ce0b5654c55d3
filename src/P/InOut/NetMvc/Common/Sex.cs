/*
 * Two-value sex enumeration numbered from zero: MALE 0, FEMALE 1.
 */
namespace P.InOut.NetMvc.Common
{
    public enum Sex
    {
        MALE = 0,
        FEMALE = 1
    }
}
