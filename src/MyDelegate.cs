/*
 * Callback type that receives a loaded asset as a UnityEngine.Object.
 */
using UnityEngine;

public delegate void LoadFinishCallBack(Object Asset);
