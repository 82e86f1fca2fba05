// PLACEHOLDER from the gap surface: to be replaced by the real implementation.
using UnityEngine;

namespace InfiniteRunner.Game
{
    public class IntroStep
    {
        public string backgroundImage;
        public BackgroundAnimation backgroundAnimation;
        public string characterText;
        public TextBubbleColor textBackColor;
        public SpeechBubbleTipPosition textBackTipPosition;
        public CharacterStep[] characters;
        public GameObject[] characterInstances;
        public IntroAnswer[] answers;
    }

    public class IntroAnswer
    {
        public string answerText;
        public bool isCorrect;
    }

    public class CharacterStep
    {
        public string characterPrefab;
        public Vector3 startingPosition;
        public Vector3 endingPosition;
        public CharacterStepAnimationIn animationIn;
        public CharacterStepAnimationOut animationOut;
    }
}
