/*
 * An empty GameUI subclass that gives this panel its own component type.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHUD : GameUI
{
}
