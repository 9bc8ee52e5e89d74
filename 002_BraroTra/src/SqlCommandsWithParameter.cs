/*
 * Keeps SQL text in a static dictionary keyed by the nested enum, so callers fetch a statement by
 * key instead of embedding it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;

public class SqlCommandsWithParameter
{
	public SqlCommandsWithParameter()
	{
	}
    public static Dictionary<EnumSQL, string> sqlDictionary = new Dictionary<EnumSQL, string>() { { EnumSQL.getLiveStockInseminType,@"select acType, acName from tFA_SetLiveStockInseminType"} };
    public enum EnumSQL
    {
        getLiveStockInseminType
    }
}
