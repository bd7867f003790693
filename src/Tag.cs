/*
 * Tag names that this code compares against collider tags, for example in Location and Pointer.
 * Because the checks are exact string matches, each value must equal the tag name used in the
 * project.
 */
using UnityEngine;

public class Tag
{
    public const string Player = "Player";
    public const string grage = "grage";
    public const string Floor = "Floor";
    public const string Masonry = "Masonry";
    public const string Sprint = "Sprint";
    public const string terrain = "terrain";
    public const string Assistance = "Assistance";
    public const string Ball = "Ball";
    public const string Magnet = "Magnet";
    public const string Dig = "Dig";
    public const string Fuel = "Fuel";
}
