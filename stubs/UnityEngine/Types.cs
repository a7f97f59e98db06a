// Stand-in for Unity's value types, art and sound (not Unity's code). Sprites and clips are blank named
// placeholders; an AudioSource is the speaker: it writes a line for each sound and each change of volume.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            (this.x, this.y, this.z) = (x, y, z);
        }

        public static Vector3 zero => new Vector3(0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        /// <summary>
        /// Prints x and y only, with plain float formatting; Unity's Vector3 prints all three
        /// components with fixed decimals.
        /// </summary>
        public override string ToString() => "(" + x + ", " + y + ")";
    }

    public struct Quaternion
    {
        /// <summary>
        /// This struct has no components, so identity holds no rotation, unlike Unity's (0, 0, 0,
        /// 1).
        /// </summary>
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            (this.r, this.g, this.b, this.a) = (r, g, b, a);
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        float level = 1;

        public float volume
        {
            get => level;
            set
            {
                if (value != level)
                {
                    Console.WriteLine("sound: " + gameObject.name + " at volume " + value);
                }
                level = value;
            }
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            Console.WriteLine("sound: " + clip.name + " at volume " + volumeScale);
        }
    }
}
