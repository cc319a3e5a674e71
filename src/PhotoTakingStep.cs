/*
 * A Step read from an XML element; all of its behavior lives in Step.
 */
using System.Security;
using UnityEngine;

public class PhotoTakingStep : Step
{
    public PhotoTakingStep(SecurityElement child) : base(child) { }
}
