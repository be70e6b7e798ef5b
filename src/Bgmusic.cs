/*
 * Names the background music track; BGMusic is the only value.
 */
using UnityEngine;

public enum BgMusic
{
    BGMusic

};
