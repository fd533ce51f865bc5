<%@ WebHandler Language="C#" Class="Automaton.Web.Dashboard.Rss" %>
