/*
 * Checks which calls Logger makes on the logging service registered in a Unity container. That
 * service is a RealProxy that stands in for ILoggingService, records every Begin call and
 * completes it at once. It answers the level query with a fixed set of flags, or never answers it,
 * and the tests then compare the recorded calls. The second test also makes every call fail, to
 * show that the failure does not reach the caller of Logger.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Microsoft.Practices.Unity;
using SAM.Client.UI.Logging;
using SAM.Client.UI.LoggingService;
using Xunit;

namespace SAM.Client.UI.Tests
{
    /// <summary>
    /// The logger sends to the server's logging service only the levels the server keeps.
    /// </summary>
    public class LoggerTests
    {
        /// <summary>
        /// The server keeps Warn and Error, so Debug, Info and Fatal stay local; only the level
        /// query and the two kept messages appear, in the order they were made.
        /// </summary>
        [Fact]
        public void OnlyTheLevelsTheServerKeepsAreSent()
        {
            var service = new RecordingLoggingService(LoggingLevel.Warn | LoggingLevel.Error);
            var container = new UnityContainer();
            container.RegisterInstance((ILoggingService)service.GetTransparentProxy());

            var logger = new Logger(container);
            logger.Debug("debug");
            logger.Info("info");
            logger.Warn("warn");
            logger.Error("error");
            logger.Fatal("fatal");

            Assert.Equal(new[] { "BeginGetLoggingLevel", "BeginWarn warn", "BeginError error" }, service.Calls);
        }

        [Fact]
        public void BeforeTheServerAnswersOnlyErrorsAreSentAndAFailingServiceIsNotTheCallersProblem()
        {
            // With a null level, the level query is recorded but never calls back, so the logger
            // runs without ever hearing from the server.
            var service = new RecordingLoggingService(null);
            var container = new UnityContainer();
            container.RegisterInstance((ILoggingService)service.GetTransparentProxy());

            var logger = new Logger(container);
            logger.Info("info");
            logger.Error("error");
            // Fail is set after Error is sent, so Fatal's call returns an exception. It is not
            // recorded, and the test still finishes, so the exception does not escape
            // logger.Fatal.
            service.Fail = true;
            logger.Fatal("fatal");

            Assert.Equal(new[] { "BeginGetLoggingLevel", "BeginError error" }, service.Calls);
        }

        /// <summary>
        /// Records the Begin calls; an operation completes at once, and GetLoggingLevel answers the
        /// given level (none: the call never completes).
        /// </summary>
        private class RecordingLoggingService : RealProxy
        {
            private readonly LoggingLevel? level;
            public readonly List<string> Calls = new List<string>();
            public bool Fail;

            public RecordingLoggingService(LoggingLevel? level) : base(typeof(ILoggingService))
            {
                this.level = level;
            }

            /// <summary>
            /// Every ILoggingService call made through the transparent proxy arrives here as a
            /// message, and the returned ReturnMessage becomes the call's result or its thrown
            /// exception.
            /// </summary>
            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                if (Fail)
                    return new ReturnMessage(new InvalidOperationException("server down"), call);
                object result = null;
                if (call.MethodName.StartsWith("Begin"))
                {
                    Calls.Add(call.MethodName == "BeginGetLoggingLevel" ? call.MethodName : call.MethodName + " " + call.Args[0]);
                    // In the Begin/End async pattern, the callback is the second-to-last argument,
                    // before the state object.
                    var callback = (AsyncCallback)call.Args[call.ArgCount - 2];
                    // The callback is passed a null IAsyncResult. For the level query it fires
                    // only when a level was given, so EndGetLoggingLevel, and with it level.Value,
                    // is reached only when the level has a value.
                    if (call.MethodName != "BeginGetLoggingLevel" || level.HasValue)
                        callback(null);
                }
                else if (call.MethodName == "EndGetLoggingLevel")
                {
                    result = level.Value;
                }
                // Begin calls get a null IAsyncResult as their result, and EndGetLoggingLevel gets
                // the level; there are no out arguments.
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }
    }
}
