// Stand-in for NGUI's UIAtlas, written for this project (not NGUI's source): the code only passes it around.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
