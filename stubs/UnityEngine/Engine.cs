// Stands in for Unity's engine: the plain types that the game's scripts use. ParticleSystem stands
// in for the renderer and only counts its plays.
using System;

namespace UnityEngine
{
    public class GameObject
    {
        public bool activeSelf { get; private set; }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }
    }

    public static class Mathf
    {
        public static int RoundToInt(float f)
        {
            return (int)Math.Round(f);
        }
    }

    public class ParticleSystem
    {
        public int plays;

        public void Play()
        {
            plays++;
        }
    }

    public struct Color
    {
    }
}

namespace UnityEngine.UI
{
    public class Text
    {
        public string text;
    }
}
