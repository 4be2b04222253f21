/*
 * Empty data class with no fields or methods.
 */
using UnityEngine;

public class FairData
{
}
