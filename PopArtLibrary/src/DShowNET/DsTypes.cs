/*
 * Declares the enums and plain structs used to exchange tuner settings, bitmap headers, GUID
 * arrays, points and rectangles with DirectShow and COM through interop.
 */
using System;
using System.Runtime.InteropServices;

namespace DShowNET;

[ComVisible(false)]
public enum AMTunerEventType
{
    Changed = 1
}

[ComVisible(false)]
[Flags]
public enum AMTunerModeType
{
    Default = 0,
    TV = 1,
    FMRadio = 2,
    AMRadio = 4,
    Dss = 8
}

[ComVisible(false)]
public enum AMTunerSignalStrength
{
    NA = -1,
    NoSignal = 0,
    SignalPresent = 1
}

[ComVisible(false)]
public enum AMTunerSubChannel
{
    NoTune = -2,
    Default = -1
}

/// <summary>
/// These values are combinations of the standard COM CLSCTX bits: 3 is in-process server plus
/// handler (1|2), 21 is 1|4|16, and 23 adds the handler bit as well.
/// </summary>
[Flags]
internal enum CLSCTX
{
    Inproc = 3,
    Server = 21,
    All = 23
}

/// <summary>
/// The fields follow the Win32 BITMAPINFOHEADER layout in order. Pack = 2 controls how the
/// marshalled struct is packed.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 2)]
[ComVisible(false)]
public struct DsBITMAPINFOHEADER
{
    public int Size;
    public int Width;
    public int Height;
    public short Planes;
    public short BitCount;
    public int Compression;
    public int ImageSize;
    public int XPelsPerMeter;
    public int YPelsPerMeter;
    public int ClrUsed;
    public int ClrImportant;
}

[ComVisible(false)]
public struct DsCAUUID
{
    /// <summary>
    /// This is a count plus a pointer to an unmanaged array of that many GUIDs, as in the COM
    /// CAUUID structure.
    /// </summary>
    public int cElems;
    public IntPtr pElems;
}

[ComVisible(false)]
public struct DsPOINT
{
    public int X;
    public int Y;
}

[ComVisible(false)]
public struct DsRECT
{
    public int Left;
    public int Top;
    public int Right;
    public int Bottom;
}
