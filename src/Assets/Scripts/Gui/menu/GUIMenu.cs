/*
 * Empty GUILayer subclass; all its behaviour comes from GUILayer.
 */
using UnityEngine;

public class GUIMenu : GUILayer
{

}
