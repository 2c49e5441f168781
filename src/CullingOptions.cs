/*
 * Serializable enum of three culling choices; "_" is value zero, the default.
 */
using System;

[Serializable]
public enum CullingOptions
{
    _,

    Show,

    AlwaysHide
}
