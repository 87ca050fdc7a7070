/*
 * Declares an internal CommonClass subclass with an empty parameterless constructor.
 */
namespace DAL
{
    internal class DALp_getSysDocNO : CommonClass
    {
        public DALp_getSysDocNO()
        {

        }
    }
}
