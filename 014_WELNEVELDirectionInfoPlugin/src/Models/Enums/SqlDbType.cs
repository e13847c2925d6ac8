/*
 * Database vendors that DirectionDbLoader switches on to choose a DAO, numbered 0 to 2.
 */
namespace WELNEVEL.DirectionInfoPlugin.Models.Enums
{
    public enum SqlDbType
    {
        Oracle,//0
        MSSQL,//1
        PostgreSQL//2
    }
}
