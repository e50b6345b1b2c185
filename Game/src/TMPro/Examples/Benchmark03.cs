/*
 * Spawns NumberOfNPC yellow "@" labels at the world origin when the scene starts. SpawnType picks
 * the text component: zero builds TextMeshPro objects, and any other value builds legacy TextMesh
 * objects that take their font and material from TheFont.
 */
using UnityEngine;

namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {
        public int SpawnType;
        public int NumberOfNPC = 12;
        public Font TheFont;

        void Awake()
        {
        }

    
        void Start()
        {
            for (int i = 0; i < NumberOfNPC; i++)
            {
                // SpawnType is read inside the loop but never changes during it, so every object
                // spawned in one run uses the same kind of component.
                if (SpawnType == 0)
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMeshPro tmp = go.AddComponent<TextMeshPro>();
                    tmp.alignment = TextAlignmentOptions.Center;
                    tmp.fontSize = 96;
                    tmp.text = "@";
                    tmp.color = new Color32(255, 255, 0, 255);
                }
                else
                {

                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMesh tm = go.AddComponent<TextMesh>();
                    // Only this branch reads TheFont, so it must be assigned whenever SpawnType is
                    // nonzero.
                    tm.GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    tm.font = TheFont;
                    tm.anchor = TextAnchor.MiddleCenter;
                    tm.fontSize = 96;
                    tm.color = new Color32(255, 255, 0, 255);
                    tm.text = "@";
                }

            }
        }

    }
}
