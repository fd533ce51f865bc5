<%@ Application Language="C#" Inherits="Automaton.Web.Dashboard.Global" %>
