using System;
using System.Security;
using UnityEngine;

/// <summary>
/// The main step builder, is responsible for constructing steps for the game.
/// </summary>
public class StepBuilder
{
    #region METHODS
    /// <summary>
    /// Builds a new step based on the XML element, will use reflection and attempt to construct a step script defined by the xml
    /// i.e. <DefaultStep> will create a DefaultStep object etc. (Type object must be defined and exist as DefaultStep : Step)
    /// </summary>
    /// <param name="child"></param>
    /// <returns></returns>
    public static Step BuildStep(SecurityElement child)
    {
        Step step = null;
        if (child != null)
        {
            // Type.GetType with a bare name searches only the calling assembly and mscorlib, and
            // the type must be outside any namespace; a <Default> tag resolves to DefaultStep.
            Type type = Type.GetType(child.Tag + "Step");
            if (type == null)
            {
                Debug.LogError("Step could not be instantiated as the element named " + child.Tag + "Step is not the name of a derived class of Step");
            }
            else
            {
                // The type must have a public constructor that takes a SecurityElement, or
                // CreateInstance throws. A type that is not a Step produces null here.
                step = Activator.CreateInstance(type, new object[] { child }) as Step;
            }
        }

        return step;
    }
    #endregion //METHODS
}
