// Stand-in for the WeaponFXv3 weapon effects package: the effect component a part's "FXRender" asset holds; it shows nothing.
using UnityEngine;

public class WeaponFXv3 : MonoBehaviour { }
