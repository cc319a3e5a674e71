/*
 * Closes the generic MonsterHigSelectionStepView over SelectionStep and
 * CharacterCustomizationComponent and adds no members.
 */
using UnityEngine;

public class MonsterHigSelectionStepView : MonsterHigSelectionStepView<SelectionStep, CharacterCustomizationComponent>
{
}
