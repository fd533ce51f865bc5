<%@ Page Language="C#" Inherits="Automaton.Web.Dashboard.ChangesetViewer" %>
