/*
 * Describes a worker by code, surname and name, with acIsSelected kept as text and a double anTime
 * amount.
 */
using System;


namespace Model.General
{
    public class Worker
    {
        public string acWorker { get; set; }
        public string acSurname { get; set; }
        public string acName { get; set; }
        public string acIsSelected { get; set; }
        public Double anTime { get; set; }
    }
}
