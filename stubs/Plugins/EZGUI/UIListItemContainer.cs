// Stand-in for EZGUI's UIListItemContainer: marks an object that a UIScrollList holds as an item.
using UnityEngine;

public class UIListItemContainer : MonoBehaviour
{
}
