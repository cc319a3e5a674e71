/*
 * A Step made from an XML element, with no members of its own.
 */
using System.Security;
using UnityEngine;

public class SliceToFillStep : Step
{
    public SliceToFillStep(SecurityElement child) : base(child) { }
}
