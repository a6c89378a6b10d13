/*
 * Adds nothing of its own; all its behaviour comes from BagPopBase.
 */
using UnityEngine;
using UnityEngine.UI;

public class TreePanel : BagPopBase
{
}
