/*
 * Holds the name, numeric id and key pair of one analytics game; the values are set only through
 * the constructor.
 */
namespace GameAnalyticsSDK.Setup
{
	public class Game
	{
		public Game(string name, int id, string gameKey, string secretKey)
		{
			Name = name;
			ID = id;
			GameKey = gameKey;
			SecretKey = secretKey;
		}
		
		public string Name { get; private set; }
		
		public int ID { get; private set; }
		
		public string GameKey { get; private set; }
		
		public string SecretKey { get; private set; }
	}
}
