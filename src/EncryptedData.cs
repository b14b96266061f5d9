/*
 * Declares EncryptedData as a subclass of NxEncryptedData that adds no members.
 */
using UnityEngine;

public class EncryptedData : NxEncryptedData
{
}
