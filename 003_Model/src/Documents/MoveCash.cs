/*
 * Describes one payment line: an acKey of at most 13 characters, a pay method code of at most 3, a
 * decimal amount, a line number anNo and an anQId.
 */
using System.ComponentModel.DataAnnotations;

namespace Model.Documents
{
    public class MoveCash
    {
        [MaxLength(13)]
        public string acKey { set; get; }

        [MaxLength(3)]
        public string acPayMethod { set; get; }

        public decimal anAmount { set; get; }
        public int anNo { set; get; }


        public int anQId { set; get; }
    }
}
