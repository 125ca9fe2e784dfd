/*
 * Opens the URL stored in link when this object is clicked.
 */
using UnityEngine;

public class CreditLink : MonoBehaviour {

    public string link;

    void OnMouseDown () {

        Application.OpenURL(link);

    }
}
