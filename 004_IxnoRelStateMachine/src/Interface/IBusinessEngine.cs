/*
 * Contract whose only member is a read-only StateMachine property.
 */
using IxnoRel.Settings.Group;
using IxnoRel.TaskEngine;
using IxnoRel.TaskEngine.Interfaces;

namespace IxnoRel.StateMachine.Interface
{
    public interface IBusinessEngine
    {
        StateMachine StateMachine { get; }
    }
}
