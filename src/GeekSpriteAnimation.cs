/*
 * A named list of sprite frames with a playback rate in frames per second, which
 * AnimatedGeekSprite steps through and loops.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class GeekSpriteAnimation  {
    public List<AnimatedGeekSpriteReference> sprites = new List<AnimatedGeekSpriteReference>();
    public float frameRate = 30;
    public string name = "Unknown";
}
