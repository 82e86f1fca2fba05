/*
 * Holds one leaderboard entry and builds it from a string-keyed dictionary whose keys are the
 * constants below. FromDictionary starts from an empty entry and copies each present, non-null
 * value, so missing fields keep their defaults: empty name, null id, zero rank and score, and -1
 * for BikerUsed. Setting BikerName compares it with the local player's name from DataManager and
 * marks the entry as the player's on a match.
 */
using System.Collections.Generic;
using InfiniteRunner.Game;

namespace InfiniteRunner.Parse
{
    public class HighScore
    {
        public const string FACEBOOKID_KEY = "facebookId";
        public const string BIKERNAME_KEY = "bikername";
        public const string RANK_KEY = "rank";
        public const string SCORE_KEY = "score";
        public const string BIKERUSED_KEY = "bikerused";
        public bool isPlayer;
        private string _BikerName;
        private string _FacebookId;
        /// <summary>
        /// -1 stands until FromDictionary finds a present, non-null bikerused value.
        /// </summary>
        public long BikerUsed = -1;

        public HighScore()
        {
            // Assigns the field directly, so the player check in the BikerName setter does not run
            // and isPlayer stays false.
            _BikerName = string.Empty;
        }

        public HighScore(string bikerName, long rank, long score)
        {
            BikerName = bikerName;
            Rank = rank;
            Score = score;
        }

        public string FacebookId
        {
            get { return _FacebookId; }
            set { _FacebookId = value; }
        }

        public long Rank { get; set; }

        public long Score { get; set; }

        public string BikerName
        {
            get { return _BikerName; }
            set
            {
                _BikerName = value;
                // isPlayer is only ever set to true here and never cleared, so an entry that once
                // matched stays marked after a rename.
                if (_BikerName == DataManager.instance.getBikerName())
                {
                    isPlayer = true;
                }
            }
        }

        public static HighScore FromDictionary(Dictionary<string, object> dict)
        {
            HighScore newScore = new HighScore();
            if (dict.ContainsKey(FACEBOOKID_KEY) && dict[FACEBOOKID_KEY] != null)
            {
                newScore.FacebookId = (string) dict[FACEBOOKID_KEY];
            }
            if (dict.ContainsKey(BIKERNAME_KEY) && dict[BIKERNAME_KEY] != null)
            {
                newScore.BikerName = (string) dict[BIKERNAME_KEY];
            }
            if (dict.ContainsKey(RANK_KEY) && dict[RANK_KEY] != null)
            {
                // These are direct unboxing casts, so the stored value must be a boxed long; a
                // boxed int or double throws InvalidCastException.
                newScore.Rank = (long) dict[RANK_KEY];
            }
            if (dict.ContainsKey(SCORE_KEY) && dict[SCORE_KEY] != null)
            {
                newScore.Score = (long) dict[SCORE_KEY];
            }
            if (dict.ContainsKey(BIKERUSED_KEY) && dict[BIKERUSED_KEY] != null)
            {
                newScore.BikerUsed = (long) dict[BIKERUSED_KEY];
            }
            return newScore;
        }
    }
}
