using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

namespace C_SCREEN_EFFECT
{
    /// <summary>
    /// The effects' animation curves, read once from Resources/curves: one curve a line, its name
    /// and then time,value keys.
    /// </summary>
    public class CCurveManager
    {
        static CCurveManager instance;
        readonly Dictionary<string, AnimationCurve> curves = new Dictionary<string, AnimationCurve>();

        public static CCurveManager INSTANCE
        {
            get
            {
                if (instance == null)
                {
                    instance = new CCurveManager();
                }
                return instance;
            }
        }

        CCurveManager()
        {
            foreach (string line in Resources.Load<TextAsset>("curves").text.Split('\n'))
            {
                string[] parts = line.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length < 2)
                {
                    continue;
                }
                Keyframe[] keys = new Keyframe[parts.Length - 1];
                for (int i = 1; i < parts.Length; i++)
                {
                    string[] pair = parts[i].Split(',');
                    keys[i - 1] = new Keyframe(float.Parse(pair[0], CultureInfo.InvariantCulture), float.Parse(pair[1], CultureInfo.InvariantCulture));
                }
                curves[parts[0]] = new AnimationCurve(keys);
            }
        }

        public AnimationCurve GetCurve(string name)
        {
            return curves[name];
        }
    }
}
