/*
 * Checks that a BuildState fails only once an Error-level message arrives and then stays failed.
 * Also checks that BuildMessage.Convert maps the schema severities Error and Warning to the levels
 * of the same name and throws ArgumentException for any other value.
 */
using System;
using System.Xml.Schema;
using Xunit;
using ZentaRa.Model;

namespace ZentaRa.Tests
{
    public class BuildTests
    {
        [Fact]
        public void BuildState_FailsOnErrorOnly_AndStaysFailed()
        {
            var state = new BuildState(null);

            state.AddBuildMessages(new[]
            {
                new BuildMessage { MessageLevel = MessageLevel.Info },
                new BuildMessage { MessageLevel = MessageLevel.ToDo },
                new BuildMessage { MessageLevel = MessageLevel.Warning },
            });
            Assert.False(state.BuildFailed);

            state.AddBuildMessage(new BuildMessage { MessageLevel = MessageLevel.Error });
            // An Info message after the Error must not clear the failed state.
            state.AddBuildMessage(new BuildMessage { MessageLevel = MessageLevel.Info });
            Assert.True(state.BuildFailed);
        }

        [Theory]
        [InlineData(XmlSeverityType.Error, MessageLevel.Error)]
        [InlineData(XmlSeverityType.Warning, MessageLevel.Warning)]
        public void Convert_MapsSchemaSeverity(XmlSeverityType severity, MessageLevel expected)
        {
            Assert.Equal(expected, BuildMessage.Convert(severity));
        }

        [Fact]
        public void Convert_RefusesOtherSeverity()
        {
            // 7 is outside the two named XmlSeverityType values.
            Assert.Throws<ArgumentException>(() => BuildMessage.Convert((XmlSeverityType)7));
        }
    }
}
