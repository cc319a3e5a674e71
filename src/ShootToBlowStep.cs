/*
 * A Step constructed from an XML element; Step supplies all of its behavior.
 */
using System.Security;
using UnityEngine;

public class ShootToBlowStep : Step
{
    public ShootToBlowStep(SecurityElement child) : base(child) { }
}
