using UnityEngine;

/// <summary>
/// Base type for encrypted payloads; it holds no members of its own.
/// </summary>
public class NxEncryptedData
{
}
