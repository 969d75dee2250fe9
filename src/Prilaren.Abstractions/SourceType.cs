namespace Prilaren.Abstractions;

/// <summary>
/// Values are positional, so new codes must go at the end to keep the stored bytes.
/// </summary>
public enum SourceType : byte
{
    BKF,
    BKI,
    CAF,
    CDV,
    CJN,
    CPY,
    CRC,
    DAE,
    DDB,
    DDD,
    DDP,
    DPY,
    DRF,
    GJN,
    TBF,
    TBI,
    TEC,
    TET,
    TGJ,
    TPA,
    TPC,
    TRF,

    // Folders
    CAS,
    CAP,
    CBF,
    CDS,
    CLR,
    CSP,
    DUE,
    SFF,
    // Space for solution statuses which start at X
    XAS,
    XAP,
    XDS,
    XAF,
    XLR
}
