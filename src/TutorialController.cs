/// <summary>
/// The tutorial's progress, a step from INIT_TUTORIAL_STEP to MAX_TUTORIAL_STEP saved through
/// SaveLoadController. Each new step is published as TutorialStepUpdated.
/// </summary>
public static class TutorialController
{
    public const int INIT_TUTORIAL_STEP = 0;
    public const int MAX_TUTORIAL_STEP = 15;

    public static int GetTutorialStep()
    {
        return SaveLoadController.GetTutorialStep();
    }

    public static void SetTutorialStep(int step)
    {
        SaveLoadController.SetTutorialStep(step);
        EventsBus.Publish(new TutorialStepUpdated { StepID = step });
    }

    public static bool IsNotEnoughResourcesExplained()
    {
        return SaveLoadController.IsNotEnoughResourcesExplained();
    }
}
