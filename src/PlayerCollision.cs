/*
 * Relays the player's physics contacts to GameLogic. Two serializable UnityEvent subclasses carry
 * a Collision or a Collider, and Start subscribes GameLogic's handlers, so each enter event on
 * this object is forwarded.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class CollisionEvent : UnityEvent<Collision>
{

}

[System.Serializable]
public class TriggerEvent : UnityEvent<Collider>
{

}

public class PlayerCollision : MonoBehaviour
{
    private CollisionEvent collisionEvent = new CollisionEvent();
    private TriggerEvent   triggerEvent = new TriggerEvent();

    void Start()
    {
        // Needs a scene object named exactly GameLogic that has a GameLogic component. Contacts
        // before Start reach no listener.
        GameObject gameLogic = GameObject.Find("GameLogic");
        var logicController = gameLogic.GetComponent<GameLogic>();
        collisionEvent.AddListener(logicController.OnPlayerCollision);
        triggerEvent.AddListener(logicController.OnPlayerTriggerEnter);
    }

    void OnCollisionEnter( Collision other )
    {
        collisionEvent.Invoke( other );
    }

    void OnTriggerEnter( Collider other )
    {
        triggerEvent.Invoke( other );
    }
}
