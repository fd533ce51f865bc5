/*
 * Names the two build-type tasks the details panel can toggle.
 */
using System;

namespace TeamFoundationExtensions
{
    public enum Action
    {
        WorkItemGeneration,

        ContinuousIntegration
    }
}
