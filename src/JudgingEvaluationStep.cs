/*
 * A Step built from an XML element, with all behavior inherited from Step.
 */
using System.Security;
using UnityEngine;

public class JudgingEvaluationStep : Step
{
    public JudgingEvaluationStep(SecurityElement child) : base(child) { }
}
