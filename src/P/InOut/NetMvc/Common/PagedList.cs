/*
 * Holds one page of a query's results along with the paging figures a view needs. The constructor
 * counts every row, fetches only the requested page and derives the page count. Pagination offers
 * the same list as extension methods, with ten per page when no size is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace P.InOut.NetMvc.Common
{
    public class PagedList<T> : List<T>
    {
        public PagedList(IQueryable<T> source, int index, int pageSize)
        {
            TotalCount = source.Count();
            PageSize = pageSize;
            PageIndex = index;

            // The page index is 1-based: index 3 with size 10 skips 20 rows and takes rows 21 to
            // 30.
            base.AddRange(source.Skip((index - 1) * pageSize).Take(pageSize).ToList());

            // Rounds the page count up by stepping through whole pages: 25 rows at 10 per page
            // gives counts 10, 20, 30 and TotalPages 3. With no rows the loop never runs and
            // TotalPages stays 0.
            for (int count = 0, x = 1; count < TotalCount; x++)
            {
                count = x * PageSize;
                TotalPages = x;
            }
        }

        public int TotalPages { get; set; }
        public int TotalCount { get; set; }
        public int PageIndex { get; set; }
        public int PageSize { get; set; }
        public bool HasPreviousPage
        {
            get
            {
                return (PageIndex > 1);
            }
        }
        public bool HasNextPage
        {
            get
            {
                return (PageIndex * PageSize < TotalCount);
            }
        }
    }

    public static class Pagination
    {
        public static PagedList<T> ToPagedList<T>(this IQueryable<T> source, int index, int pageSize)
        {
            return new PagedList<T>(source, index, pageSize);
        }

        public static PagedList<T> ToPagedList<T>(this IQueryable<T> source, int index)
        {
            return new PagedList<T>(source, index, 10);
        }
    }
}
