using UnityEngine;

/// <summary>
/// Provides implementation for a generic selection step view.
/// </summary>
public class SelectionStepView : SelectionStepView<SelectionStep, SelectionStepComponent>
{
}
