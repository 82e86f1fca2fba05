// Stands in for the Soomla core (rewards and their schedules): a reward, when given, gives its item through the store
// stand-in; how often each reward was given is kept in PlayerPrefs, so its schedule's activation limit holds.
using UnityEngine;
using Soomla.Store;

namespace Soomla
{
    public class Schedule
    {
        public int ActivationLimit;
    }

    public abstract class Reward
    {
        public Schedule Schedule = new Schedule();
        readonly string id;

        protected Reward(string id) { this.id = id; }

        internal void Give()
        {
            string key = "soomla_reward_times_" + id;
            int times = PlayerPrefs.GetInt(key, 0);
            if (Schedule.ActivationLimit > 0 && times >= Schedule.ActivationLimit) return;
            PlayerPrefs.SetInt(key, times + 1);
            GiveItem();
        }

        protected abstract void GiveItem();
    }

    // Here in namespace Soomla (not Soomla.Store) because SocialManager.cs imports only Soomla and Soomla.Profile.
    public class VirtualItemReward : Reward
    {
        readonly string associatedItemId;
        readonly int amount;

        public VirtualItemReward(string id, string name, string associatedItemId, int amount) : base(id)
        {
            this.associatedItemId = associatedItemId;
            this.amount = amount;
        }

        protected override void GiveItem() { StoreInfo.GetItemByItemId(associatedItemId).Give(amount); }
    }
}
