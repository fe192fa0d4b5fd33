namespace At.Soldera.Sms2.Shared.Interfaces
{
    using System;
    using At.Soldera.Sms2.Shared.DynamicObjects.Automation;
    using At.Soldera.Sms2.Shared.Interfaces.Exceptions;

    public interface IAutomation
    {
        event EventHandler<AutomationDataEventArgs> AutomationStarted;
        event EventHandler<AutomationDataFinishedEventArgs> AutomationFinished;
        event EventHandler<AutomationDataProgessEventArgs> AutomationProgress;

        void Start();
        ///<summary>Queues AutomationData</summary>
        ///<param name="automationData">Data to queue</param>
        long QueueAutomation(AutomationData automationData);

        ///<summary>Request status of a queued AutomationData</summary>
        ///<param name="id">Id of the AutomationData</param>
        AutomationStatus RequestAutomationStatus(long id);

        ///<summary>Aborts automation operation</summary>
        ///<param name="id">Id of the AutomationData</param>
        bool AbortAutomation(long id);

        void Stop();
    }
}
