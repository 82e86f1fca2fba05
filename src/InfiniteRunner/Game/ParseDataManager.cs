/*
 * Keeps a backend user session for the player and moves scores and the save file between the game
 * and Parse. On Start it ends any cached session. It then logs in with the credentials stored in
 * DataManager or, when there are none, signs up an anonymous account and stores its credentials.
 * The public methods call cloud functions for the Facebook id, score upload and leaderboard
 * download. Downloaded score lists are parsed, sorted by rank and handed to highScoresUpdated
 * subscribers. Save-file uploads run as a coroutine, guarded by uploadRoutineFinished and a gap of
 * more than 10 seconds.
 */
using Parse;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Text;
using InfiniteRunner.Parse;
using UnityEngine;

namespace InfiniteRunner.Game
{

    public class ParseDataManager : MonoBehaviour
    {
        /// <summary>
        /// Set by the first Awake only; later instances leave it pointing at the first.
        /// </summary>
        public static ParseDataManager instance;
        /// <summary>
        /// Shared by every RandomString call and seeded from the current clock ticks cast to int.
        /// </summary>
        private static readonly System.Random random = new System.Random((int)DateTime.Now.Ticks);

        public delegate void GlobalHighScoresHandler(List<HighScore> scores, bool friends);
        /// <summary>
        /// Subscribers get the parsed list and a flag that is false for global results and true for
        /// friends results.
        /// </summary>
        public event GlobalHighScoresHandler highScoresUpdated;

        public Coroutine uploadRoutine;
        /// <summary>
        /// Holds Time.time of the last started upload, while uploadRoutineFinished is false as long
        /// as one runs; uploadSaveFile reads both to throttle uploads.
        /// </summary>
        public float uploadRoutineLastTime;
        public bool uploadRoutineFinished = true;

        private String RandomString(int size)
        {
            StringBuilder builder = new StringBuilder();
            char ch;
            for (int i = 0; i < size; i++)
            {
                // Floor(26 * NextDouble() + 65) lies in 65..90, the ASCII codes of A to Z, so size
                // 4 yields four uppercase letters.
                ch = Convert.ToChar(Convert.ToInt32(Math.Floor(26 * random.NextDouble() + 65)));
                builder.Append(ch);
            }
            return builder.ToString();
        }

        public void Awake()
        {
            if (instance == null)
                instance = this;

        }

        void Start()
        {

            createOrLoginUser();

        }

        // Update is called once per frame
        void Update()
        {

        }

        void createOrLoginUser()
        {
            // Any cached session is ended so the flow below always starts from the credentials
            // DataManager holds.
            if (ParseUser.CurrentUser != null)
            {
                Debug.Log("User Already Logged In");
                ParseUser.LogOut ();
            }
            // A non-empty stored password means an account was made earlier; an empty one leads to
            // sign-up.
            if (DataManager.instance.getPassword().Length > 0)
            {
				Debug.Log("User Log In Called");
                string username = DataManager.instance.getUserName();
                string password = DataManager.instance.getPassword();
                var userFuture = ParseUser.LogInAsync(username, password).ContinueWith(t =>
                {
                    if (t.IsFaulted || t.IsCanceled)
                    {
                        Debug.Log("User Log In Failed " + t.Exception);
                        ParseException error = t.Exception == null ? null : t.Exception.InnerException as ParseException;
                        // Rejected credentials are dropped and a new account is signed up; any other
                        // failure tries the login again later.
                        if (error != null && error.Code == ParseException.ErrorCode.ObjectNotFound)
                        {
                            DataManager.instance.setPassword("");
                            createOrLoginUser();
                        }
                        else
                            Invoke("createOrLoginUser", 10);
                    }
                });

            }
            else
            {
                Debug.Log ("User Sign Up Called");
            
                // Username and password are fresh GUIDs, so each sign-up creates a new anonymous
                // account.
                string username = System.Guid.NewGuid().ToString();
                string password = System.Guid.NewGuid().ToString();
                string installID = System.Guid.NewGuid().ToString();
                ParseUser user = new ParseUser()
                {
                    Username = username,
                    Password = password
                };

                var signUpTask = user.SignUpAsync().ContinueWith(t =>
                {
                    if (t.IsFaulted || t.IsCanceled)
                    {
                        // The sign up failed. Check the error to see why.
                        Debug.Log("User Sign Up Failed " + t.Exception.ToString() + " " + t.Exception.StackTrace);
                        // A failed sign-up starts the whole flow again with new GUIDs, 10 s later.
                        Invoke("createOrLoginUser", 10);
                    }
                    else
                    {

                        Debug.Log("User Signed Up");

                        // The default display name is "Biker " plus four random capitals, written
                        // both to the user object and to local data.
                        string bikerName = "Biker " + RandomString(4);
                        user["bikername"] = bikerName;
                        DataManager.instance.setBikerName(bikerName);
                        // The ACL grants access to the signed-up user only, with public read and
                        // write turned off.
                        ParseACL accessControl = new ParseACL(ParseUser.CurrentUser);

                        accessControl.PublicReadAccess = false;
                        accessControl.PublicWriteAccess = false;
                        user.ACL = accessControl;

                        user.SaveAsync().ContinueWith(t2 =>
                        {

                            if (t2.IsFaulted || t2.IsCanceled)
                            {
                                Debug.Log("User Permissions Set Failed " + t2.Exception.ToString() + " " + t2.Exception.StackTrace);

                            }
                            else
                            {
                                Debug.Log("User Permissions Set");
                                // Credentials are stored only after the ACL save succeeds. If that
                                // save fails, nothing is stored, and the next createOrLoginUser
                                // call finds an empty password and signs up again.
                                DataManager.instance.setUserName(username);
                                DataManager.instance.setPassword(password);
                                DataManager.instance.setInstallID(installID);
                            }
                        });
                    }
                });
            }

        }
        void checkAndUploadGame()
        {
        }

        public void SaveFacebookId(string id, string name)
        {
            IDictionary<string, object> dictionary = new Dictionary<string, object>()
            {
                {"facebookId", id},
                {"facebookName", name}
            };
            ParseCloud.CallFunctionAsync<string>("updateFacebookIdNew", dictionary).ContinueWith(t =>
            {

                // Failures are only logged, and only in debug builds; the caller gets no result
                // either way.
                if (t.IsFaulted)
                {
                    foreach (Exception e in t.Exception.InnerExceptions)
                    {
                        ParseException error = (ParseException)e;

                        if (Debug.isDebugBuild)
                        {
                            Debug.Log(error.Message);
                        }                        
                    }
                }
            });
        }

        public void uploadHighScore(int score, int level)
        {
            // currentLevel is sent one higher than the level passed, so level 0 is uploaded as 1.
            // The selected character goes along as bikerused.
            IDictionary<string, object> dictionary = new Dictionary<string, object>() {
                {"score", score},
                {"currentLevel", level+1},
				{"bikerused", DataManager.instance.GetSelectedCharacter()}
            };
			
			ParseCloud.CallFunctionAsync<String>("uploadGameScore", dictionary).ContinueWith(t =>
			{
			
                if (t.IsFaulted)
                {                    
                    foreach (Exception e in t.Exception.InnerExceptions)
                    {
                        ParseException error = (ParseException)e;
                        Debug.Log(error.Message);
                    }
                }
            });
        }

        public void downloadGlobalHighscores(int level)
        {
            // The level is sent unchanged here, whereas uploadHighScore adds one.
            IDictionary<string, object> dictionary = new Dictionary<string, object>()
            {
                {"currentLevel", level}                
            };
			
			// On success the raw list goes to HighScoreUpdated with friends false. On failure each
			// inner error is logged and no event is raised.
			ParseCloud.CallFunctionAsync<List<System.Object>>("downloadGameScoresNew", dictionary).ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    foreach (Exception e in t.Exception.InnerExceptions)
                    {
                        ParseException error = (ParseException)e;
                        Debug.Log(error.Message);
                    }
                }
                else
                {
                    Debug.Log("Got highscores");
                    HighScoreUpdated(t.Result, false);
                }
            });
        }

        public void downloadFriendsHighscores(String[] friendIds, int level)
        {
            IDictionary<string, object> dictionary = new Dictionary<string, object>()
            {
                {"friends", friendIds},
                {"currentLevel", level}
            };
        

			// Same flow as the global download, but the friend ids travel with the request and
			// results are flagged friends true.
			ParseCloud.CallFunctionAsync<List<System.Object>>("downloadFriendsScores", dictionary).ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    foreach (Exception e in t.Exception.InnerExceptions)
                    {
                        ParseException error = (ParseException)e;
                        Debug.Log(error.Message);
                    }
                }
                else
                {
                    Debug.Log("Got highscores");
                    HighScoreUpdated(t.Result, true);
                }
            });
        }

        /// <summary>
        /// Each raw entry is cast to a string-keyed dictionary and converted to a HighScore. The
        /// list is then sorted ascending by Rank, so ranks 3, 1, 2 become 1, 2, 3.
        /// </summary>
        private void HighScoreUpdated(List<System.Object> scores, bool friends)
        {
            List<HighScore> tempScores = new List<HighScore>();

            try
            {
                foreach (System.Object rawScore in scores)
                {
                    Dictionary<string, System.Object> dic = (Dictionary<string, System.Object>)rawScore;

                    HighScore score = HighScore.FromDictionary(dic);
                    tempScores.Add(score);
                }
                tempScores.Sort((p1, p2) =>
                {
                    return p1.Rank.CompareTo(p2.Rank);
                });
            }
            finally
            {
                // Because this sits in finally, the event fires even when a cast or conversion
                // throws, carrying the entries converted so far, unsorted; the exception still
                // propagates afterwards.
                if (highScoresUpdated != null)
                {
                    highScoresUpdated(tempScores, friends);
                }
            }
        }

        public void uploadSaveFile()
        {

            // An upload starts only if none is running and more than 10 s have passed since the
            // last start. Since uploadRoutineLastTime begins at 0, a call at Time.time 5 is
            // ignored and one at 12 proceeds.
            if (uploadRoutineFinished && ((Time.time - uploadRoutineLastTime) > 10))
            {
                uploadRoutineLastTime = Time.time;
                uploadRoutine = StartCoroutine(uploadSaveDataAsync());
            }
        }

        IEnumerator uploadSaveDataAsync()
        {
            // Cleared first so uploadSaveFile cannot start a second upload meanwhile. A missing
            // file or no logged-in user just sets it back.
            uploadRoutineFinished = false;
            var fileName = "userdata.dat";
            // The file is read from persistentDataPath and attached to the logged-in user as the
            // newSaveData field.
            if (System.IO.File.Exists(Application.persistentDataPath + "/" + fileName) && ParseUser.CurrentUser != null)
            {
                var data = System.IO.File.ReadAllBytes(Application.persistentDataPath + "/" + fileName);

                ParseFile file = new ParseFile("userdata.dat", data);

                ParseUser user = ParseUser.CurrentUser;
                user["newSaveData"] = file;
                var saveTask = user.SaveAsync();

                // The Parse task is polled once per frame, so the coroutine yields instead of
                // blocking the main thread.
                while (saveTask.IsCompleted == false)
                {
                    yield return new WaitForEndOfFrame();
                }
                if (saveTask.IsFaulted)
                    Debug.Log("Save File Upload Failed " + saveTask.Exception);
            }
            uploadRoutineFinished = true;
            yield return new WaitForEndOfFrame();
        }

        public void downloadSaveFile()
        {
        }
    }
}
