/*
 * Checks that action results compare equal by their result code alone, whatever description they
 * carry, and that codes and sub-codes yield their description text. It also checks page counting
 * and the error form of a page list.
 */
using System.Collections.Generic;
using EVLALIX.Library.Enums;
using EVLALIX.Library.SystemModels;
using Xunit;

namespace Evlalix.Tests.Library
{
    public class ActionResultTests
    {
        [Fact]
        public void ResultsCompareByCodeAndCarryTheCodeDescription()
        {
            Assert.True(new ActionResult() == ActionResults.Success);
            Assert.Equal("Операция выполнена успешно", ActionResults.Success.ToDescription());
            Assert.True(new ActionResult<string>("model") == ActionResults.Success);
            // These two results are equal although their descriptions differ, so equality looks
            // only at the code.
            Assert.Equal(new ActionResult(ActionResults.NoLogin, "a"), new ActionResult(ActionResults.NoLogin, "b"));
            Assert.True(new ActionResult(ActionResults.AccessDenied) != ActionResults.Success);
            // With a sub-code as the second argument, the description comes from the sub-code
            // rather than from the main code.
            Assert.Equal("Нет прав на чтение", new ActionResult(ActionResults.PermissionDenied, ActionResults.PermissionDeniedRead).Description);
            Assert.Equal("Нет прав на чтение", ActionResults.PermissionDeniedRead.ToDescription());
        }

        [Fact]
        public void PageListCountsPagesFromPagingCount()
        {
            // The count of 25, not 40, drives the page count: 25 over a page size of 10 rounds up
            // to 3. Index 3 is then the last page, so there is a previous page but no next one.
            // The item count of 5 comes from the list.
            var page = new PageList<int>(new Page { Index = 3, Size = 10 }, 40, 25, new List<int> { 1, 2, 3, 4, 5 });
            Assert.Equal(3, page.PageCount);
            Assert.Equal(5, page.ItemsCount);
            Assert.True(page.HasPreviousPage);
            Assert.False(page.HasNextPage);
            // Here 11 over 10 rounds up to 2 pages, so page 1 has a next page even though its item
            // list is empty.
            Assert.True(new PageList<int>(new Page { Index = 1, Size = 10 }, 11, 11, new List<int>()).HasNextPage);

            // An error page list compares equal to its code and still reports one page with zero
            // items.
            var error = new PageList<int>(ActionResults.PermissionDeniedRead, "нет");
            Assert.True(error == ActionResults.PermissionDeniedRead);
            Assert.Equal(1, error.PageCount);
            Assert.Equal(0, error.ItemsCount);
        }
    }
}
