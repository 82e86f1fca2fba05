// Stands in for the game's Parse server, run in-process: the user table (kept for the process and saved in
// parse_users.json under Application.persistentDataPath, so a later start can log in) and the cloud functions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine;

namespace Parse
{
    static class ParseServer
    {
        const string FileName = "parse_users.json";
        static string folder;
        static Dictionary<string, ParseUser> users;

        // The users of the current data folder, read from its file when the folder is first used.
        static Dictionary<string, ParseUser> Users
        {
            get
            {
                if (folder != Application.persistentDataPath)
                {
                    folder = Application.persistentDataPath;
                    users = new Dictionary<string, ParseUser>();
                    string path = Path.Combine(folder, FileName);
                    if (File.Exists(path))
                        foreach (var row in JsonSerializer.Deserialize<List<Dictionary<string, JsonElement>>>(File.ReadAllText(path)))
                        {
                            var user = new ParseUser();
                            foreach (var pair in row)
                                user.fields[pair.Key] = Read(pair.Value);
                            users[user.Username] = user;
                        }
                }
                return users;
            }
        }

        static object Read(JsonElement value)
        {
            long number;
            switch (value.ValueKind)
            {
                case JsonValueKind.String: return value.GetString();
                case JsonValueKind.Number: return value.TryGetInt64(out number) ? number : (object)value.GetDouble();
                default: return value.GetBoolean();
            }
        }

        // Writes the table, a file's data as base64 text; fields holding other objects stay in memory only.
        internal static void Save()
        {
            var rows = Users.Values.Select(u => u.fields.Where(f => f.Value is IConvertible || f.Value is ParseFile)
                .ToDictionary(f => f.Key, f => f.Value is ParseFile file ? Convert.ToBase64String(file.Data) : f.Value));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, FileName), JsonSerializer.Serialize(rows));
        }

        /// <summary>
        /// Unlike a Parse sign-up, which finishes only after the server answers, the task returned
        /// here has already finished, so code that waits on it goes on within the same call.
        /// </summary>
        internal static Task SignUp(ParseUser user)
        {
            if (Users.ContainsKey(user.Username))
                return Task.FromException(new ParseException("Username " + user.Username + " already taken"));
            Users[user.Username] = user;
            ParseUser.CurrentUser = user;
            Save();
            return Task.CompletedTask;
        }

        /// <summary>
        /// As with SignUp, the task is already finished when returned; a Parse log-in finishes only
        /// once the server answers.
        /// </summary>
        internal static Task<ParseUser> LogIn(string username, string password)
        {
            ParseUser user;
            if (!Users.TryGetValue(username, out user) || !Equals(user.Get("password"), password))
                return Task.FromException<ParseUser>(new ParseException("Invalid username/password", ParseException.ErrorCode.ObjectNotFound));
            ParseUser.CurrentUser = user;
            return Task.FromResult(user);
        }

        static ParseUser Me
        {
            get { return ParseUser.CurrentUser ?? throw new ParseException("No user is logged in"); }
        }

        // The cloud functions. Scores are kept in the user's fields "score<level>" and "bikerused<level>".
        internal static object Call(string name, IDictionary<string, object> parameters)
        {
            switch (name)
            {
                case "uploadGameScore":
                    string level = Level(parameters);
                    long score = Convert.ToInt64(parameters["score"]);
                    if (!(Me.Get("score" + level) is long best) || score > best)
                    {
                        Me["score" + level] = score;
                        Me["bikerused" + level] = Convert.ToInt64(parameters["bikerused"]);
                        Save();
                    }
                    return null;
                case "downloadGameScoresNew":
                    return Ranked(parameters, user => true);
                case "downloadFriendsScores":
                    var friends = ((IEnumerable)parameters["friends"]).Cast<object>().ToList();
                    return Ranked(parameters, user => friends.Contains(user.Get("facebookId")));
                case "updateFacebookIdNew":
                case "bulkStoreNotificationData":
                    foreach (var parameter in parameters)
                        Me[parameter.Key] = parameter.Value;
                    // The game names its biker after the Facebook user on connection; the boards follow.
                    if (parameters.ContainsKey("facebookName")) Me["bikername"] = parameters["facebookName"];
                    Save();
                    return null;
                default:
                    throw new ParseException("Unknown cloud function " + name);
            }
        }

        static string Level(IDictionary<string, object> parameters)
        {
            return Convert.ToInt64(parameters["currentLevel"]).ToString();
        }

        // The level's scores, best first, as the rows the leaderboard reads.
        static List<object> Ranked(IDictionary<string, object> parameters, Func<ParseUser, bool> pick)
        {
            string level = Level(parameters);
            var rows = new List<object>();
            foreach (var user in Users.Values.Where(u => u.Get("score" + level) != null && pick(u)).OrderByDescending(u => (long)u.Get("score" + level)))
                rows.Add(new Dictionary<string, object>
                {
                    { "facebookId", user.Get("facebookId") },
                    { "bikername", user.Get("bikername") },
                    { "rank", (long)rows.Count + 1 },
                    { "score", user.Get("score" + level) },
                    { "bikerused", user.Get("bikerused" + level) }
                });
            return rows;
        }
    }
}
