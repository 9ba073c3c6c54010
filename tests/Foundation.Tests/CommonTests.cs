/*
 * Checks that SimpleCommand<T> hands the object given to ICommand.Execute to its action as a T. It
 * also checks that SimpleFunction<T> returns its function's result from Execute, and that calling
 * it through ICommand.Execute runs the same function.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Ralnevio.Common;
using Xunit;

namespace Foundation.Tests
{
    public class CommonTests
    {
        [Fact]
        public void SimpleCommandOfT_ExecutesActionWithTypedParameter()
        {
            int got = 0;
            ICommand cmd = new SimpleCommand<int>(x => got = x * 2);
            Assert.True(cmd.CanExecute(null));
            cmd.Execute(21);
            Assert.Equal(42, got);
        }

        [Fact]
        public void SimpleFunctionOfT_ReturnsFunctionResult()
        {
            var calls = new List<object>();
            var fn = new SimpleFunction<string>(o => { calls.Add(o); return "v" + o; });
            Assert.Equal("v3", fn.Execute(3));
            ((ICommand)fn).Execute(4);
            Assert.Equal(new object[] { 3, 4 }, calls);
        }
    }
}
