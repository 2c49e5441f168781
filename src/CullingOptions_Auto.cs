/*
 * Repeats CullingOptions' three members in the same order, so values match.
 */
using System;

[Serializable]
public enum CullingOptions_Auto
{
    _,
    Show,
    AlwaysHide
}
