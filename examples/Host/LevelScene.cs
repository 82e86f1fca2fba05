// The level scenes' builders: the objects and inspector fields that a level scene holds (the run).
using System;
using UnityEngine;

namespace Host
{
    public static class LevelScene
    {
        public static void Register()
        {
        }
    }
}
