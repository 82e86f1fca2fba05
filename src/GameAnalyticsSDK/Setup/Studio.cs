/*
 * Groups analytics games under a studio and turns lists of studios or games into display-name
 * arrays for selection lists.
 */
using System.Collections.Generic;

namespace GameAnalyticsSDK.Setup
{
	// classes for supporting different studios and games, each with a different game key and secret key
	public class Studio
	{
		public Studio(string name, string id, List<Game> games)
		{
			Name = name;
			ID = id;
			Games = games;
		}
		
		public string Name { get; private set; }
		
		public string ID { get; private set; }
		
		public List<Game> Games { get; private set; }

		/// <summary>
		/// A null list gives just "-". Each name gets one more trailing space than the one before,
		/// so repeated names still differ: two studios named "A" give "A" and "A ". With
		/// addFirstEmpty, "-" takes slot 0 and the names start at slot 1.
		/// </summary>
		public static string[] GetStudioNames(List<Studio> studios, bool addFirstEmpty = true)
		{
			if (studios == null)
			{
				return new[] {"-"};
			}

			if (addFirstEmpty)
			{			
				var res = new string[studios.Count + 1];
				
				res[0] = "-";
				
				var padding = string.Empty;
				
				for (var i = 0; i < studios.Count; i++)
				{
					res[i + 1] = studios[i].Name + padding;
					padding += " ";
				}
			
				return res;
			}
			else
			{
				var res = new string[studios.Count];
				
				var padding = string.Empty;
				
				for (var i = 0; i < studios.Count; i++)
				{
					res[i] = studios[i].Name + padding;
					padding += " ";
				}
				
				return res;
			}
		}
		
		/// <summary>
		/// index must be a valid position in studios. The result always begins with "-" and pads
		/// game names with spaces in the same way as GetStudioNames.
		/// </summary>
		public static string[] GetGameNames(int index, List<Studio> studios)
		{
			if (studios == null || studios[index].Games == null)
			{
				return new[] {"-"};
			}
			
			var res = new string[studios[index].Games.Count + 1];
			
			res[0] = "-";
			
			var padding = string.Empty;
			
			for (var i = 0; i < studios[index].Games.Count; i++)
			{
				res[i + 1] = studios[index].Games[i].Name + padding;
				padding += " ";
			}

			return res;
		}
	}
}
