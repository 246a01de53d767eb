// Global using directives

global using A1TeilnehmerLibrary.Classes;
global using A1TeilnehmerLibrary.Shared;
global using A1TeilnehmerLibrary.Services;
global using CMS.Data;
global using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Services;
global using System.Net;
global using Telerik.Blazor.Components;
global using lorvirex.AcademyOne.DomainLayer.Core;
global using lorvirex.AcademyOne.DomainLayer.Core.ViewModels;
global using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Shared;
global using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Enums;
global using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Models;
global using lorvirex.AcademyOne.OnlineCampus.BlazorClassLibrary.Texte;
