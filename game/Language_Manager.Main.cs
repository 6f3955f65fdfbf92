/*
 * Adds an empty Main method to the partial Language_Manager class.
 */
using Boo.Lang;
using UnityScript.Lang;


public partial class Language_Manager : UnityEngine.MonoBehaviour
{
    public virtual new void Main()
    {
    }
}
