using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;
using SmartLocalization;

namespace InfiniteRunner.Game
{
	/// <summary>
	/// The game's fixed content: episodes with their levels, and the gallery items, read from the data
	/// file Resources/Data/staticdata (JSON) when the scene starts. Names, texts and locked texts are
	/// language keys unless a caller shows them as they are.
	/// </summary>
	public class StaticData : MonoBehaviour
	{
		public static StaticData instance;
		public MapEpisode[] episodes;
		public GalleryList galleryList;
		// Character prefabs by character index (0 Throttle, 1 Modo, 2 Vinnie), set by the scene.
		public GameObject[] characterPrefabs;

		class Content
		{
			public MapEpisode[] episodes;
			public GalleryList galleryList;
		}

		void Awake()
		{
			instance = this;

			string json = ((TextAsset)Resources.Load("Data/staticdata", typeof(TextAsset))).text;
			JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
			options.Converters.Add(new JsonStringEnumConverter());
			Content content = JsonSerializer.Deserialize<Content>(json, options);
			episodes = content.episodes;
			galleryList = content.galleryList;
		}

		/// <summary>
		/// The language manager reads the language file on first use; this makes that happen now.
		/// </summary>
		public void LoadLanguage()
		{
			_ = LanguageManager.Instance;
		}

		public GameObject GetCharacterPrefab(int character)
		{
			return characterPrefabs[character];
		}
	}

	public class MapEpisode
	{
		public int episodeNumber;
		public string episodeName;
		public MapLevel[] levels;

		/// <summary>
		/// Sets unlocked to value for each level that is due: the first level of an unlocked episode and
		/// every level whose previous level is completed.
		/// </summary>
		public void checkForLevelUnlocks(bool value, int episode)
		{
			for (int i = 0; i < levels.Length; i++)
			{
				if (i == 0 ? DataManager.instance.isEpisodeUnlocked(episode) : DataManager.instance.isLevelCompleted(episode, i - 1))
				{
					DataManager.instance.setLevelUnlocked(episode, i, value);
				}
			}
		}
	}

	public class MapLevel
	{
		public string levelName;
		public string levelImage;
		public string levelReference;
		public Vector3 positionOnMap;
		public PowerUpTypes powerupRequired;
		public int powerupLevelRequired;
		// Counts from 1 (1 Throttle, 2 Modo, 3 Vinnie); 0 or 1 means any biker.
		public int characterRequired;
	}

	public class GalleryList
	{
		public List<GalleryDataItem> items;
	}

	public class GalleryDataItem
	{
		public int galleryItemId;
		public GalleryType galleryItemType;
		public string galleryItemTitle;
		public string galleryItemText;
		public string galleryItemTextLocked;
		public string galleryItemImageLocked;
		public bool isGame;
		public int gameID;
		public bool isEvilCharacter;
	}
}
