/*
 * Spring AOP throws advice that logs, at debug level through the injected log4net logger, every
 * exception an advised method throws.
 */
using System;
using AopAlliance.Aop;
using log4net;
using Spring.Aop;

namespace At.Soldera.Sms2.Shared.Utils.Logging {
    public class LoggingThrowsAdvice : IAdvice, IThrowsAdvice {
        private readonly ILog logger;

        public LoggingThrowsAdvice(ILog logger) {
            this.logger = logger;
        }

        public void AfterThrowing(Exception ex) {
            if (logger.IsDebugEnabled)
                logger.Debug("Advised method threw this exception : " + ex);
        }
    }
}
