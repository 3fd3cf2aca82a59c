// Stands in for Unity (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.AI) and is no part of the game.
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Selectable : MonoBehaviour
    {
        public virtual void OnPointerEnter(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current => FindObjectOfType<EventSystem>();
    }

    public class BaseEventData;

    public class PointerEventData : BaseEventData;

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface ISubmitHandler
    {
        void OnSubmit(BaseEventData eventData);
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public Vector3 destination;
        private bool _hasPath;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return _hasPath = true;
        }

        /// <summary>
        /// Moves in a straight line toward destination at speed each frame, without the NavMesh
        /// path, turning or acceleration that Unity's agent uses.
        /// </summary>
        private void Update()
        {
            if (_hasPath)
            {
                Vector3 way = destination - transform.position;
                float step = speed * Time.deltaTime;
                transform.position = way.magnitude <= step ? destination : transform.position + way * (step / way.magnitude);
            }
        }
    }
}
