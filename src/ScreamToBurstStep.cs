/*
 * A Step built from an XML element, with behavior inherited from Step.
 */
using System.Security;
using UnityEngine;

public class ScreamToBurstStep : Step
{
    public ScreamToBurstStep(SecurityElement child) : base(child) { }
}
