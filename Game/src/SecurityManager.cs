/*
 * At Start, destroys scriptsGameObject and quits when the running app's identifier differs from
 * appIdentifier.
 */
using UnityEngine;

public class SecurityManager : MonoBehaviour
{
    public GameObject scriptsGameObject;
    public string appIdentifier;

    void Start()
    {
        if (appIdentifier != Application.identifier)
        {
            Destroy(scriptsGameObject);
            Application.Quit();
        }
    }
}
