// Stands in for the Soomla Profile SDK (social sign-in): one local user, no network. The user's id and name come from
// the environment variables PROFILE_USER_ID (default "local-user") and PROFILE_USER_NAME (default "Local Player"),
// the contacts' ids from PROFILE_CONTACTS (comma-separated, none by default). Not logged in until Login; the login is
// kept in PlayerPrefs. The login finishes on the next frame, the other dialogs at once; an invite gives its reward.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Soomla;

namespace Soomla.Profile
{
    public sealed class Provider
    {
        public static readonly Provider FACEBOOK = new Provider();
    }

    public class UserProfile
    {
        public string ProfileId { get; }
        public string Username { get; }
        public string FirstName { get; }
        public string LastName { get { return ""; } }
        public string AvatarLink { get { return ""; } }

        internal UserProfile(string id, string name)
        {
            ProfileId = id;
            Username = name;
            FirstName = name;
        }
    }

    public class SocialPageData<T>
    {
        public List<T> PageData;
    }

    public class ProfileEvents
    {
        public static Action<UserProfile, bool, string> OnLoginFinished;
        public static Action<Provider, SocialPageData<UserProfile>, string> OnGetContactsFinished;
    }

    public class SoomlaProfile
    {
        const string LoggedInKey = "soomla_profile_logged_in";

        static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        public static bool IsLoggedIn(Provider provider) { return PlayerPrefs.GetInt(LoggedInKey, 0) == 1; }

        // The sign-in dialog answers later: on the next frame when a script logs in.
        public static void Login(Provider provider)
        {
            Task.Factory.StartNew(() =>
            {
                PlayerPrefs.SetInt(LoggedInKey, 1);
                ProfileEvents.OnLoginFinished?.Invoke(GetStoredUserProfile(provider), false, "");
            }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Current);
        }

        public static UserProfile GetStoredUserProfile(Provider provider)
        {
            return IsLoggedIn(provider) ? new UserProfile(Setting("PROFILE_USER_ID", "local-user"), Setting("PROFILE_USER_NAME", "Local Player")) : null;
        }

        public static void GetContacts(Provider provider)
        {
            List<UserProfile> contacts = new List<UserProfile>();
            foreach (string id in Setting("PROFILE_CONTACTS", "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                contacts.Add(new UserProfile(id, id));
            ProfileEvents.OnGetContactsFinished?.Invoke(provider, new SocialPageData<UserProfile> { PageData = contacts }, "");
        }

        // The story dialog is closed at once: nothing is posted and nothing listens for its end.
        public static void UpdateStoryDialog(Provider provider, string name, string caption, string description, string link, string picture) { }

        // The invite dialog finishes at once as sent, and the invite's reward is given.
        public static void Invite(Provider provider, string inviteMessage, string dialogTitle, string payload, Reward reward) { reward.Give(); }
    }
}
