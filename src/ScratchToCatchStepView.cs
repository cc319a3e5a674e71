/*
 * Gives the ShootToBlowStep and ShootToBlowStepComponent types a step view through the generic
 * StepView base, adding nothing of its own.
 */
using UnityEngine;

using TelraTia.Extensions;

public class ScratchToCatchStepView : StepView<ShootToBlowStep, ShootToBlowStepComponent>
{
	
}
