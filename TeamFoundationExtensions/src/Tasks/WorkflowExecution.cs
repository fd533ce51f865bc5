/*
 * Declares an MSBuild task named WorkflowExecution that derives from the Microsoft.Build.Utilities
 * Task base class.
 */
using System;
using Microsoft.Build.Utilities;

namespace TeamFoundationExtensions.Tasks
{
    public class WorkflowExecution: Task
    {
        public override bool Execute()
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
