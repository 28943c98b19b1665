// The host's part: prints a hierarchy as the `show` command shows it.
using System.Globalization;
using System.Text;
using UnityEngine;

namespace Example
{
    public static class Show
    {
        // The hierarchy under root (null: every root): name, inactive mark, pose where not zero, components.
        public static string Tree(GameObject root)
        {
            StringBuilder sb = new StringBuilder();
            if (root != null)
            {
                Write(sb, root.transform, 0);
            }
            else
            {
                // With no root, each root in Engine.Roots is written in turn at depth zero.
                foreach (GameObject r in Engine.Roots)
                {
                    Write(sb, r.transform, 0);
                }
            }
            return sb.ToString();
        }

        static void Write(StringBuilder sb, Transform t, int depth)
        {
            // Two spaces per level: a node at depth 2 starts with four spaces.
            sb.Append(' ', depth * 2).Append(t.name);
            if (!t.gameObject.activeSelf)
            {
                sb.Append(" (inactive)");
            }
            // Position and rotation are world values, and Unity's Vector3 comparison is
            // approximate, so near-zero poses print nothing.
            if (t.position != Vector3.zero)
            {
                sb.Append(" pos=").Append(V(t.position));
            }
            if (t.eulerAngles != Vector3.zero)
            {
                sb.Append(" rot=").Append(V(t.eulerAngles));
            }
            foreach (Component c in t.GetComponents<Component>())
            {
                // Every object has a Transform and its pose is already printed, so it is skipped.
                if (c is Transform)
                {
                    continue;
                }
                string text = c.ToString();
                sb.Append(" [").Append(c.GetType().Name);
                // Only Behaviours can be disabled; other components never get the off mark.
                if (c is Behaviour b && !b.enabled)
                {
                    sb.Append(" off");
                }
                if (!string.IsNullOrEmpty(text))
                {
                    sb.Append(": ").Append(text);
                }
                sb.Append(']');
            }
            sb.AppendLine();
            // Children follow depth-first in sibling order, one line each.
            foreach (Transform child in t)
            {
                Write(sb, child, depth + 1);
            }
        }

        static string V(Vector3 v)
        {
            // Invariant culture keeps '.' as the separator, with up to two decimals: (1.5, 0,
            // -2.333) prints (1.5, 0, -2.33).
            return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", v.x, v.y, v.z);
        }
    }
}
