/*
 * Runs states identified by integer keys, each with enter, update and exit callbacks. SetState
 * only records a pending state, and the switch happens in Update. Update first runs the current
 * state's update callback, then, if a state is pending, runs the old state's exit, remembers that
 * state as the last one, makes the pending state current and runs its enter. Until the first
 * switch, the current state is -1 and no update or exit callback runs.
 */
using System.Collections.Generic;

public class StateMachine
{
  private static int INVALID_STATE = -1;
  private Dictionary<int, StateMachine.S_State> states = new Dictionary<int, StateMachine.S_State>();
  private int lastState = StateMachine.INVALID_STATE;
  private int currentState = StateMachine.INVALID_STATE;
  private int nextState = StateMachine.INVALID_STATE;
  private string debugName = string.Empty;
  private bool isDebugActive;

  public void AddState(int i_State, StateMachine.StateFunction OnEnter, StateMachine.StateFunction OnUpdate, StateMachine.StateFunction OnExit)
  {
    StateMachine.S_State sState = new StateMachine.S_State();
    sState.OnEnterState = OnEnter;
    sState.OnUpdateState = OnUpdate;
    sState.OnExitState = OnExit;
    // Dictionary.Add throws if the same key is registered twice.
    this.states.Add(i_State, sState);
  }

  public void SetActiveDebugLog(string str_StateMachineName, bool b_IsActive)
  {
    this.debugName = str_StateMachineName;
    this.isDebugActive = b_IsActive;
  }

  private void castExit()
  {
    if (this.currentState == StateMachine.INVALID_STATE)
      return;
    this.states[this.currentState].OnExitState();
  }

  private void castEnter()
  {
    // Throws KeyNotFoundException if the requested state was never added.
    this.states[this.currentState].OnEnterState();
  }

  private void goToNextState()
  {
    if (this.nextState == StateMachine.INVALID_STATE)
      return;
    this.castExit();
    this.lastState = this.currentState;
    this.currentState = this.nextState;
    this.castEnter();
  }

  private bool canSetState(int newState, bool forceSameState)
  {
    bool flag = true;
    // Asking for the current state again is ignored unless forced. When forced, Update runs that
    // state's exit and enter again.
    if (newState == this.currentState && !forceSameState)
      flag = false;
    return flag;
  }

  public int GetLastState()
  {
    return this.lastState;
  }

  public int GetState()
  {
    return this.currentState;
  }

  public void SetState(int newState, bool forceSameState = false)
  {
    if (this.canSetState(newState, forceSameState))
      this.nextState = newState;
  }

  public void Update()
  {
    // A SetState made inside this update callback takes effect later in the same Update call.
    if (this.currentState != StateMachine.INVALID_STATE)
      this.states[this.currentState].OnUpdateState();
    if (this.nextState == StateMachine.INVALID_STATE)
      return;
    this.goToNextState();
    // This reset overwrites any SetState made inside the exit or enter callbacks that just ran.
    this.nextState = StateMachine.INVALID_STATE;
  }

  public delegate void StateFunction();

  private struct S_State
  {
    public StateMachine.StateFunction OnEnterState;
    public StateMachine.StateFunction OnUpdateState;
    public StateMachine.StateFunction OnExitState;
  }
}
