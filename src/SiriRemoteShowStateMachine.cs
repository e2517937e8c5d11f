/*
 * Overrides no callbacks, so attaching it to a state adds no behaviour.
 */
using UnityEngine;

public class SiriRemoteShowStateMachine : StateMachineBehaviour {
}
