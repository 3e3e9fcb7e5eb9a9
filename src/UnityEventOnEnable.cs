/*
 * Invokes one Inspector-set UnityEvent when the component is enabled and another when it is
 * disabled.
 */
using UnityEngine;
using UnityEngine.Events;

public class UnityEventOnEnable : MonoBehaviour
{

	public UnityEvent m_enableEvent;
	public UnityEvent m_disableEvent;

	void OnEnable()
    {
        this.m_enableEvent.Invoke();
    }

    void OnDisable()
    {
        this.m_disableEvent.Invoke();
    }
}
