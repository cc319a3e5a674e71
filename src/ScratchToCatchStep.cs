/*
 * A Step read from an XML element, adding nothing to its base.
 */
using System.Security;
using UnityEngine;

public class ScratchToCatchStep : Step
{
    public ScratchToCatchStep(SecurityElement child) : base(child) { }
}
