// PLACEHOLDER from the gap surface: to be replaced by the real implementation.
using System.Collections.Generic;
using UnityEngine;

namespace InfiniteRunner.Game
{
    public class StaticData : MonoBehaviour
    {
        public static StaticData instance;
        public MapEpisode[] episodes;
        public GalleryList galleryList;
        public void LoadLanguage() { }
        public GameObject GetCharacterPrefab(int character) { throw null; }
    }

    public class MapEpisode
    {
        public int episodeNumber;
        public string episodeName;
        public MapLevel[] levels;
        public void checkForLevelUnlocks(bool value, int episode) { }
    }

    public class MapLevel
    {
        public string levelName;
        public string levelImage;
        public string levelReference;
        public Vector3 positionOnMap;
        public PowerUpTypes powerupRequired;
        public int powerupLevelRequired;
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
