// The MAIN scene's builder: the objects and inspector fields that the scene holds (the menu side).
using System;
using UnityEngine;

namespace Host
{
    public static class MainScene
    {
        public static void Register()
        {
        }
    }
}
