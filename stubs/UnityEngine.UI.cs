// Stand-in for Unity's UI package (UnityEngine.UI): the two widgets that the scripts use.
namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}
