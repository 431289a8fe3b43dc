/*
 * Supplies the string values of two global localization parameters by name and returns null for
 * every other name.
 */
using UnityEngine;

namespace I2.Loc
{
	public class GlobalParametersExample : RegisterGlobalParameters
	{
		public override string GetParameterValue (string ParamName)
		{
			if (ParamName == "WINNER")
				return "BUNDA";
			if (ParamName == "NUM PLAYERS")
				return 5.ToString();
			return null;
		}
	}
}
